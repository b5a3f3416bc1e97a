/*
 * Android launcher activity: initializes Xamarin.Forms, then starts the shared App with a database
 * file in the app's personal folder.
 */
using System;
using System.IO;
using Android.App;
using Android.OS;

namespace QuasaTia.Droid
{
    [Activity(Label = "QuasaTia", MainLauncher = true)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Forms must be initialized before LoadApplication creates any page.
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            string dbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "QuasaTia.db3");
            LoadApplication(new App(dbPath));
        }
    }
}
