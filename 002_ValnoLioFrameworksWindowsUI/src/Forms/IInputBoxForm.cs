/*
 * Input box contract: show the box with a tip and an optional caption, then read the entered text.
 */
namespace ValnoLio.Frameworks.WindowsUI.Forms
{
    public interface IInputBoxForm
    {
        void ShowInputBox(string paramTip);
        void ShowInputBox(string paramTip,string paramCaption);
        string GetResultText();
    }
}
