using System;

namespace AlriLin.Semantic
{
    /// <summary>
    /// ValidationException
    /// </summary>
    /// 
    public class ValidationException : Exception
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public ValidationException()
        {

        }

    }

}
