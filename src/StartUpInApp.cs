/// <summary>
/// The starter pack (InAppType.StartUp): souls, gems and one character in a single purchase.
/// </summary>
[System.Serializable]
public class StartUpInApp : InAppEntry
{
	public int StartUpAddSouls;
	public int StartUpAddGems;
	// Index into Core_CharacteReaderSc.CharacterData.
	public int StartUpAddCharacterIndex;
}
