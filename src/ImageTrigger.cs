using Microsoft.Xna.Framework;

// Deze class voor de ImageTrigger, die in theorie dus elke Image bij elke
// level kan laten zien.
public class ImageTrigger : Trigger
{
    // Deze heeft maar één string als attribuut.
    private string imageFile;

    /// <summary>
    /// Asset path of the image this trigger shows when it fires.
    /// </summary>
    public string ImageFile
    {
        get { return imageFile; }
        set { imageFile = value; }
    }

    // En door die geven we het bestand (die bij de overlay hoort) mee aan de constructor.
    public ImageTrigger(Rectangle rect, string file) : base(rect, "")
    {
        // The trigger id given to the base is always empty.
        ImageFile = file;
    }
}
