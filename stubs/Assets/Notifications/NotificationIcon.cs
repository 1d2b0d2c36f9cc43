// Stand-in for Simple Android Notifications (Assets.SimpleAndroidNotifications.NotificationIcon):
// the small icon a notification names; only the one the game uses.
namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Bell
    }
}
