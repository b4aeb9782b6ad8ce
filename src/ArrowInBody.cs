/// <summary>
/// An arrow of a lost hail that flies into a point of the hero's body and stays while the hero
/// lies dead; a resurrection pulls it out, as it does the shield's arrows.
/// </summary>
public class ArrowInBody : ArrowInShield
{
}
