/*
 * Describes one timed tutorial message: its text, its animations, a start time and a length that
 * defaults to 2.
 */
using System;

[Serializable]
public class TutMsg
{
    /// <summary>
    /// Not serialized, so it starts false every time the data is loaded.
    /// </summary>
    [NonSerialized]
    public bool Played;

    public string Text;
    public TutMsgAnim TextAnimation;

    public float Length = 2f;
    public float StartTime;

    public TutAnim ShowAnimation;

    public TutMsg()
    {
    }
}
