using System;
using System.Collections.Generic;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model
{
    /// <summary>
    /// The client's form of the server's wsTranslationList (015), which 041's profiles map to it; no file held it.
    /// </summary>
    public class TranslationList : Entity
    {
        public TranslationListType ListType { get; set; }
        public Dictionary<string, string> List { get; set; }
    }
}
