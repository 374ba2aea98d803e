// Stands in for Android's android.content.SharedPreferences: Android itself doesn't run here.
namespace Android.Content
{
    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);

        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);

        void Apply();
    }
}
