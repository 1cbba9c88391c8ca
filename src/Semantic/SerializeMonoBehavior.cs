/*
 * Empty class with a parameterless constructor and no fields or methods.
 */
namespace AlriLin.Semantic
{
    public class SerializeMonoBehavior
    {

        public SerializeMonoBehavior()
        {

        }

    }

}
