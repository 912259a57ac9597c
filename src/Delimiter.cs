using System.Drawing;

namespace SplInter
{
    /// <summary>
    /// A small invisible window that marks a layer of the z-order: the triggers are kept right
    /// behind App.TrgDelimiter and the splicons right behind App.SplDelimiter.
    /// </summary>
    public class Delimiter : LayeredWindow
    {
        public Delimiter()
        {
            Name = "Delimiter";
            Bounds = new Rectangle(-10, -10, 1, 1);
            Opacity = 0;
        }
    }
}
