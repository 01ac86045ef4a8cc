/*
 * Groups resource path strings into nested static classes, each with a GetList that builds a fresh
 * list of its own constants. Only the root and Bgm lists hold entries: the root returns its single
 * constant, and Bgm returns its three Audio/Bgm paths in declaration order. Audio, Se, Voice, Img,
 * FadeImg and Prefab return empty lists, and no GetList includes the paths of its nested classes.
 */
using System.Collections.Generic;

public static class ResPath
{
    public const string _resouces = "resouces";
    public static List<string> GetList()
    {
        var result = new List<string>();
        result.Add(_resouces);
        return result;
    }


    #region path_ResourcesDetail
    public static class Audio
    {
        public static List<string> GetList()
        {
            // Stays empty even though the nested Bgm class holds three paths.
            var result = new List<string>();
            return result;
        }

        /// <summary>
        /// BGM単独
        /// </summary>
        public static class Bgm
        {
            /// <summary>
            /// Paths are relative, use forward slashes and carry no file extension.
            /// </summary>
            public const string _BGM = "Audio/Bgm/BGM";
            public const string _BgmLoopScrObj = "Audio/Bgm/BgmLoopScrObj";
            public const string _LoopSetting = "Audio/Bgm/LoopSetting";
            /// <summary>
            /// Each call allocates a new list, so a caller can change the result without affecting
            /// later calls.
            /// </summary>
            public static List<string> GetList()
            {
                var result = new List<string>();
                result.Add(_BGM);
                result.Add(_BgmLoopScrObj);
                result.Add(_LoopSetting);
                return result;
            }
        }

        /// <summary>
        /// SE単独
        /// </summary>

        public static class Se
        {
            public static List<string> GetList()
            {
                var result = new List<string>();
                return result;
            }
        }
        /// <summary>
        /// 感嘆詞や挨拶
        /// </summary>
        public static class Voice
        {
            public static List<string> GetList()
            {
                var result = new List<string>();
                return result;
            }
        }
    }
    public static class Img
    {
        public static List<string> GetList()
        {
            var result = new List<string>();
            return result;

        }
        /// <summary>
        /// フェードで使用する画像パス
        /// </summary>

        public static class FadeImg
        {
            public static List<string> GetList()
            {
                var result = new List<string>();
                return result;
            }
        }
    }
    public static class Prefab
    {
        public static List<string> GetList()
        {
            var result = new List<string>();
            return result;
        }
    }
    #endregion
}
