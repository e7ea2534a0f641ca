/*
 * Four named category values, numbered 0 through 3 starting at Category0.
 */
using NotificationCenterPlugin;

namespace NotificationCenterPlugin
{
    
    internal enum NotificationCategory
    {
        
        Category0 = 0,
        
        Category1,
        
        Category2,
        
        Category3
    }
}
