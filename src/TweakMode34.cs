/// <summary>
/// Two modes, Basic at 0 and Complex at 1; Basic is the default value.
/// </summary>
public enum TweakMode34
{
	Basic,
	Complex
}
