/// <summary>
/// Selects which flow field data, if any, is shown on screen.
/// </summary>
public enum FlowFieldDisplayType
{
    None,
    AllIcons,
    DestinationIcon,
    CostField,
    IntegrationField,
}
