using System;
using System.Collections.Specialized;

namespace ALRALIA.ModelControllers
{
    /// <summary>
    /// Model Controller for a specified WA9 Conent Type
    /// </summary>
    public class Entity
    {
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string Search(NameValueCollection parameters)
        {
            // The parameters are not read, so every search returns the same rows.
            Model.EntityDTO ct = new Model.EntityDTO();
            return ct.ToXml();
        }
    }
}
