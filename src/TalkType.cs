/// <summary>
/// Three named values, Pass, BeAttack and Attack, numbered 0 to 2.
/// </summary>
public enum TalkType
{
    Pass,
    BeAttack,
    Attack
}
