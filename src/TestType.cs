/// <summary>
/// Variant A or B of a build-time test (BuildSetting); A is the default.
/// </summary>
public enum TestType
{
    A,
    B
}
