/*
 * Generic contract for types that produce a value of type T through Clone.
 */
namespace PRIBEZA.App.Models
{
    public interface iPRIBEZACloneable<T>
    {
        T Clone();
    }
}
