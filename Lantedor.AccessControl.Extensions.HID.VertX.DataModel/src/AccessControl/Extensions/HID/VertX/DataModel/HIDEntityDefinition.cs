namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel
{
    /// <summary>
    /// The VertX unit subtypes a descriptor's ExtensionSubType names. No file gives their values:
    /// they are the compiler's numbering (the tree's own, see the README).
    /// </summary>
    public enum HIDEntityDefinition
    {
        VertX_V1500_Ralteza_Descriptor,
    }
}
