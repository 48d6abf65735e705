using UnityEngine;

/// <summary>
/// Asset holding the date of the build, shown by ChangesetReader.
/// </summary>
public class BuildDate : ScriptableObject
{
    public string currentBuildDate;
}
