/// <summary>
/// Info panel of a factory or business building; it shows the same as the production panel.
/// </summary>
public class UI_build_factory : UI_build_production
{
}
