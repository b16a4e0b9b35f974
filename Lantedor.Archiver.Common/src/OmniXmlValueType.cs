namespace Lantedor.Archiver.Common
{
    /// <summary>
    /// The ValueType attribute of a value in the Omnicast persistence XML (OmniPersistenceXmlWriter writes numbers as 0
    /// and text as 1).
    /// </summary>
    public enum OmniXmlValueType
    {
        Numeric = 0,
        String = 1
    }
}
