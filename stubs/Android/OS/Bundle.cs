// Stands in for Android's android.os.Bundle: Android itself doesn't run here.
namespace Android.OS
{
    public class Bundle
    {
    }
}
