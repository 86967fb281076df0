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
            string docXml = string.Empty;
            Model.EntityDTO ct = new Model.EntityDTO();
            docXml = ct.ToXml();
            return docXml;
        }
    }
}
