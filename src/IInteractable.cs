/// <summary>
/// What the pointer controllers call on the object under the pointer.
/// </summary>
public interface IInteractable
{
    void OnClick();
    void OnClickUp();
    void OnDoubleClick();
    void OnHover();
    void OnStayHover();
    void OnExit();
}
