/*
 * Declares enums and a data-only struct in two namespaces; none of them carries behavior.
 */
using System;
using UnityEngine.SceneManagement;
using UnityEngine;
using I2.Loc.SimpleJSON;


namespace I2.Loc
{
    #region Supporting Enums

    public enum eSpreadsheetUpdateMode { None, Replace, Merge, AddNewTerms }
    public enum eTermType { Text, Font, Texture, AudioClip, GameObject, Sprite, Material, Object }

    /// <summary>
    /// Byte-backed flag values. AutoTranslated_All is 0xff, with every bit set, so it includes both
    /// 1 and 2.
    /// </summary>
    public enum TranslationFlag : byte
    {
        AutoTranslated_Normal = 1,
        AutoTranslated_Touch = 2,
        AutoTranslated_All = 0xff
    }

    #endregion


    #region Supporting Classes

    /// <summary>
    /// As a struct, assignment copies its fields, but the copies' array fields still point to the
    /// same arrays.
    /// </summary>
    public struct TranslationRequest
    {
        public string Term;
        public string Text;
        public string LanguageCode;
        public string[] TargetLanguagesCode;
        public string[] Results;
    }

    #endregion
}

namespace I2.Loc.SimpleJSON
{
    /// <summary>
    /// Numbered from 1, so the default value 0 names no tag.
    /// </summary>
    public enum JSONBinaryTag
    {
        Array = 1,
        Class = 2,
        Value = 3,
        IntValue = 4,
        DoubleValue = 5,
        BoolValue = 6,
        FloatValue = 7
    }
}
