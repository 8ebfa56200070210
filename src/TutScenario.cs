/*
 * Groups a named tutorial scenario's tile list, message list and script reference.
 */
using System;

[Serializable]
public class TutScenario
{
    public string ScenarioName;

    public TutTile[] TilesArr;
    public TutMsg[] MsgArr;

    public TutScript TutScript;

    public TutScenario()
    {
    }
}
