/// <summary>
/// Photo viewer surface: set the shown photo from a string and toggle visibility.
/// </summary>
public interface IPhotoViewerUI {
    void SetPhoto(string photoString);
    void SetActive(bool active);
}
