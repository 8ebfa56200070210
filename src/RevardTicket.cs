/*
 * Serializable record pairing a texture name and a description with a level.
 */
using System;

[Serializable]
public class RevardTicket
{
    public string TextureS;
    public string Description;
    public int Level;

    public RevardTicket()
    {
    }
}
