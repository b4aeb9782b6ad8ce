/// <summary>
/// Store and services flavour of the build, picked in IntroScreen's inspector.
/// </summary>
public enum PublisherType
{
	Google,
	Amazon
}
