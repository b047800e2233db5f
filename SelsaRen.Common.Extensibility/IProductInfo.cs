namespace SelsaRen.Common.Extensibility
{
    /// <summary>
    /// Describes the product an add-in belongs to.
    /// </summary>
    public interface IProductInfo
    {
        string CompanyName { get; }
    }
}
