// Stands in for Android's file creation modes: Android itself doesn't run here.
namespace Android.Content
{
    public enum FileCreationMode
    {
        Private
    }
}
