/*
 * Tangent mode and tangent side enumerations, with Editable through Stepped implicitly numbered
 * 0–3.
 */
namespace CurveExtended
{
    public enum TangentMode { Editable, Smooth, Linear, Stepped };
    public enum TangentDirection { Left, Right };
}
