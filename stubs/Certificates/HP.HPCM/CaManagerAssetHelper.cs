// Stand-in for the certificate-management service client: how a provider parameter's value is
// configured.
namespace HP.HPCM
{
    /// <summary>
    /// Static: the value is per provider (policy item "PL" + provider + parameter). Dynamic: one
    /// value for all providers (policy item "PL" + parameter).
    /// </summary>
    public enum PkiParamConfigType
    {
        Static,
        Dynamic
    }

    public static class CaManagerAssetHelper
    {
        /// <summary>
        /// The configuration type the provider declares for the parameter; Dynamic for a
        /// parameter or provider the service does not know.
        /// </summary>
        public static PkiParamConfigType GetConfigTypeForRequiredParameters(string pkiProviderName, string parameterName)
        {
            Contract.PkiProviderInfo provider = HPCMService.Instance.FindProvider(pkiProviderName);
            if (provider != null)
            {
                foreach (Contract.PkiExtendedParamters parameter in provider.ExtendedParameters)
                {
                    if (parameter.Name == parameterName)
                    {
                        return parameter.ConfigType;
                    }
                }
            }
            return PkiParamConfigType.Dynamic;
        }
    }
}
