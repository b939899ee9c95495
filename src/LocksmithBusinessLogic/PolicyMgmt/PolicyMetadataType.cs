/*
 * Selects which metadata document GetPolicyMetadata returns; members take implicit values from
 * zero in declaration order.
 */
namespace LocksmithBusinessLogic.PolicyMgmt
{
    public enum PolicyMetadataType
    {
        ChoiceValues,
        ChoiceValuesCountry,
        ConstraintData,
        DisplayData,
        PolicyTypesBlank,
        DeviceFunctionPermission,
        EwsPermission,
        IPSecServices
    }
}
