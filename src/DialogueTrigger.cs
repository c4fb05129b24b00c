/// <summary>
/// A trigger for dialogue box
/// </summary>
public class DialogueTrigger : Trigger
{
    /// <summary>
    /// The dialogue file to load
    /// </summary>
    private string dialogueFile;

    /// <summary>
    /// Gets or sets the dialogue file
    /// </summary>
    public string DialogueFile
    {
        get { return dialogueFile; }
        set { dialogueFile = value; }
    }
    /// <summary>
    /// Creates a DialogueTrigger
    /// </summary>
    /// <param name="rect">The rectangle</param>
    /// <param name="file">The dialogue file</param>
    public DialogueTrigger(Microsoft.Xna.Framework.Rectangle rect, string file)
        : base(rect, "")
    {
        DialogueFile = file;
        // The ID is the file path, so two triggers for the same file share an ID.
        ID = file;
    }
}
