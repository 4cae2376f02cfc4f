/*
 * Shows the promotion through a static Java helper on Android, at most once per run, since the
 * static counter blocks any later request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TelbetorPromo
{
    static int showCount = 0;

    public static void RequestTelbetorPromo()
    {
        if (showCount != 0)
            return;

        showCount += 1;

        TelbetorPromotionAndroid.Show();
    }
}

class TelbetorPromotionAndroid
{
    public static void Show()
    {
        // The using block disposes the Java class reference once the call returns.
        using (var actUnityClass = new AndroidJavaClass("com.telbetor.promotion.Unity3d.Unity3dHelper"))
        {
            actUnityClass.CallStatic("showPromotion");
		}
	}
}
