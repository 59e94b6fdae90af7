/// <summary>
/// Pairs a field name with the record object that the field refers to.
/// </summary>
public class PFPointer
{
	public string   FieldName;
	public PFObject PObject;
	
	public PFPointer(string fieldname, PFObject po){
		FieldName = fieldname;
		PObject   = po;
	}
}
