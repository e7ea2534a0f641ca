/*
 * Names two kinds of change, relative percent or absolute, serialized as their EnumMember strings.
 */
namespace ControlCenter
{
    internal enum ChangeMode
    {
        [System.Runtime.Serialization.EnumMember(Value = "Relative change, %")]
        RelativePercent = 0,

        [System.Runtime.Serialization.EnumMember(Value = "Absolute change")]
        Absolute = 1,
    }
}
