/*
 * Pairs a replay's file name with its data; simpleData reparses that name.
 */
using System;

[Serializable]
public class CompleteReplayData
{
    public string name;
    public ReplayData data;

    public ReplaySimpleData simpleData
    {
        get
        {
            return new ReplaySimpleData(name);
        }
    }
}
