using UnityEngine;

/// <summary>
/// The unit shown beside a field in the inspector.
/// </summary>
public class UnitAttribute : PropertyAttribute
{
    public readonly string unit;

    public UnitAttribute(string unit)
    {
        this.unit = unit;
    }
}
