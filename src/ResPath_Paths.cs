/*
 * Lazily builds and caches one combined list of the three Bgm paths and the root resource path.
 */
using System.Collections.Generic;

public static class ResPath_Paths
{
    private static List<string> _paths;

    public static List<string> Paths
    {
        get
        {
            if (_paths == null)
            {
                SetPathList();
            }
            if (_paths == null)
            {
                _paths = new List<string>();
            }
            return _paths;
        }
        set
        {
            // Assigning null makes the next read rebuild the list through SetPathList.
            _paths = value;
        }
    }

    public static void SetPathList()
    {
        // Order is the three Bgm paths first, then the root constant last.
        var result = new List<string>();
            result.Add(ResPath.Audio.Bgm._BGM);
            result.Add(ResPath.Audio.Bgm._BgmLoopScrObj);
            result.Add(ResPath.Audio.Bgm._LoopSetting);
            result.Add(ResPath._resouces);
        Paths = result;

    }
}
