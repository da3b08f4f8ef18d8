namespace Bouncy.Library
{
    /// <summary>
    /// An object that can be taken off the field and put back at a height.
    /// </summary>
    public interface IVisible
    {
        void Hide();
        void Show(float y);
    }
}
