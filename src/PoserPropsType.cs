/// <summary>
/// Prop placement kinds: global, left hand or right hand, numbered from zero.
/// </summary>
public enum PoserPropsType
{
    global = 0,
    leftHand,
    rightHand,
}
