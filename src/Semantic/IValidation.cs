/*
 * Single-method contract that reports whether an arbitrary object passes validation.
 */
namespace AlriLin.Semantic
{
    public interface IValidation
    {
        bool Valid(object data);
    }
}
