namespace PRIBEZA.App.Models
{
    /// <summary>
    /// A row shown in a list, telling bindings when its properties change.
    /// </summary>
    /// <typeparam name="T">The type of the row's key.</typeparam>
    public abstract class BaseItem<T> : BaseModel
    {
    }
}
