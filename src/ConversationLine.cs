/// <summary>
/// One parsed conversation line: its text, group index, speaker preference and assigned speaker.
/// </summary>
public class ConversationLine
{
	public string dialog { get; set; }

	public int index { get; set; }

	public string preference { get; set; }

	public int speaker { get; set; }
}
