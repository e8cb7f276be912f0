/// <summary>
/// A ground object the character interacts with while standing on it: start on landing, one
/// interaction per tap, end when released.
/// </summary>
public interface IInteractable
{
    InteractableType InteractableType { get; }

    void InteractStart();
    void Interact();
    void InteractEnd();
}
