/*
 * Returns a new, empty list of prefab path strings per call.
 */
using System.Collections.Generic;

#region path_ResourcesDetail

public static class PrefabPath
{
    public static List<string> GetList()
    {
        var result = new List<string>();
        return result;
    }
}
#endregion
