// Stands in for Android's android.graphics.Paint: Android itself doesn't run here.
namespace Android.Graphics
{
    public class Paint
    {
    }
}
