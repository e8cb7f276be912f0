/// <summary>
/// Three editor tools with None declared last, so the default value 0 is Select, not None.
/// </summary>
public enum LevelEditorTool
{
    Select,
    Edit,
    None
}
