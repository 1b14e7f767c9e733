/*
 * Holds settings for language, music and sound volume, sensitivity, and detected versus forced
 * quality level; volumes and sensitivity default to 1.
 */
using UnityEngine;
using Newtonsoft.Json;

public class SettingDataParam
{
    public LanguageType language; // 语言
    public float musicVol = 1; // 音乐大小
    public float soundVol = 1; // 声音大小
    public float sensitivity = 1; // 灵敏度
    public DevicesQualityLevel detectQualityLevel = DevicesQualityLevel.UnKnow; // 质量等级
    public DevicesQualityLevel forceSetQualityLevel = DevicesQualityLevel.High; // 强制设置的质量等级
}
