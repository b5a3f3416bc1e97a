// Stand-in for Android itself: launches the head's MainActivity and keeps the app alive until standard input ends.
var activity = new QuasaTia.Droid.MainActivity();
activity.PerformCreate(new Android.OS.Bundle());
activity.WaitUntilInputEnds();
