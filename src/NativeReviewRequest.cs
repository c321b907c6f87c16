using UnityEngine;

public class NativeReviewRequest : MonoBehaviour {
    public static void RequestReview ()
    {
        #if UNITY_ANDROID
        
		#elif UNITY_IOS
			#if !UNITY_EDITOR
				UnityEngine.iOS.Device.RequestStoreReview();
			#endif
        #endif
    }   
}
