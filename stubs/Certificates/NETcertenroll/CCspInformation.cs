// Stand-in for the Windows certificate-enrolment COM library: cryptographic-provider information.
// The library's "...Class" coclasses are plain subclasses here.
using System.Collections.Generic;

namespace NETcertenroll
{
    /// <summary>
    /// Names a key provider. The stand-in makes every key with the platform's RSA provider, so
    /// the name is only recorded.
    /// </summary>
    public class CCspInformation
    {
        public void InitializeFromName(string strName)
        {
            this.Name = strName;
        }

        internal string Name { get; private set; }
    }

    public class CCspInformationClass : CCspInformation
    {
    }

    public class CCspInformations
    {
        private readonly List<CCspInformation> items = new List<CCspInformation>();

        public void Add(CCspInformation pVal)
        {
            this.items.Add(pVal);
        }
    }

    public class CCspInformationsClass : CCspInformations
    {
    }
}
