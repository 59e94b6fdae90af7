/*
 * Describes a record lookup: the class to search, an ordering, a result limit of 10 by default,
 * and pointer and field-value conditions to match.
 */
using System.Collections.Generic;

public class PFQuery
{
	public string Order;
	public int    Limit = 10;
	
	public string ClassName;
	
	public List<PFPointer>           WherePointers = new List<PFPointer>();
	public Dictionary<string,string> WhereData     = new Dictionary<string,string>();
}
