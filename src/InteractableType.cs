/// <summary>
/// Kind of ground interactable the character stands on.
/// </summary>
public enum InteractableType
{
    Mud,
    Obstacle
}
