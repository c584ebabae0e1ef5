using System;
using UnityEngine;

namespace UnityShared.Analytics
{
	/// <summary>
	/// JNI bridge to the Flurry Android SDK through AndroidJavaObject. It only works in an Android
	/// player.
	/// </summary>
	public class FlurryUnityBridge
	{
					// these were for unity view activity
		private static AndroidJavaObject playerActivityContext;

	public FlurryUnityBridge()
	{
	}

	/// <summary>
	/// The builder needs the current activity as context, so getContext must run before build.
	/// </summary>
	public void AppStarted(FlurryConnectionSettings i_connSettings)
	{
				// hack: make your builder
		using (AndroidJavaObject flurryBuilder = new AndroidJavaObject("com.flurry.android.FlurryAgent$Builder"))
		{
			getContext();
			// withLogEnabled returns the builder, so build is called on the returned object.
			using (AndroidJavaObject flurryBuilder_HasLog_RetVal = flurryBuilder.Call<AndroidJavaObject>("withLogEnabled", true))
			{
						// the return of these like images that's not injective, so ignoring return
				flurryBuilder_HasLog_RetVal.Call("build", playerActivityContext, i_connSettings.m_apiKey);
			}
		}
	}

	/// <summary>
	/// A null dictionary still logs the event, with an empty map.
	/// </summary>
	public void SendEvent(string i_eventTypeStringID, System.Collections.Generic.Dictionary<string, string> i_eventParams)
	{
					// convert the c# dictionary to java map
		using (AndroidJavaObject jMap = new AndroidJavaObject("java.util.HashMap"))
		{
			if (i_eventParams != null)
			{
				foreach (System.Collections.Generic.KeyValuePair<string, string> entry in i_eventParams)
				{
							// with dictionaries being key-value pairs .Key and .Value is used to access the elements

									// this is silly, having this returned garbage is unpleasant. it complains otherwise....
									// having this return might be useful for telling what went wrong or possibly detect unreported changes . . . (not that my expertise circles anything of that sort)
					string retVal = jMap.Call<string>("put", entry.Key, entry.Value);
				}
			}


					// http://answers.unity3d.com/questions/383858/calling-javaandroid-plugin-method-with-java-object.html
					// need a patch for the member function
					// cast the generic java obj to java.util.Map
					// for some reason if the java object is cast from you get some base class warning
					// and I guess it overrides the functionality to our cast. Made another helper function to puzzle this out
			using (AndroidJavaClass jObj = new AndroidJavaClass("com.flurry.android.FlurryAgent"))
			{
				// The HashMap is cast to java.util.Map with Class.cast to match logEvent's Map
				// parameter. The returned status is logged by its ordinal.
				// The Java references made here are released once the status is logged.
				using (AndroidJavaObject jMapCasted = CastObj(jMap, "java.util.Map"))
				using (AndroidJavaObject logEvent_RetVal = jObj.CallStatic<AndroidJavaObject>("logEvent", i_eventTypeStringID, jMapCasted))
				using (AndroidJavaObject casted_logEvent_RetVal = CastObj(logEvent_RetVal, "com.flurry.android.FlurryEventRecordStatus"))
				{
					int logEvent_RetVal_Idx = casted_logEvent_RetVal.Call<int>("ordinal");
					Debug.Log("Flurry Agent LogEvent return value: '" + logEvent_RetVal_Idx + "'");
				}
			}
		}
	}

		/// <summary>
		/// The activity is cached in a static field and fetched again on each AppStarted.
		/// </summary>
		private static void getContext()
		{
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				playerActivityContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
			}
		}

		/// <summary>
		/// Class.cast throws on the Java side if the object is not an instance of the target class.
		/// </summary>
		private AndroidJavaObject CastObj(AndroidJavaObject i_srcObj, String i_destClass)
		{
					// get java class
			using (AndroidJavaClass jClsCls = new AndroidJavaClass("java.lang.Class"))
					// convert into android java class obj
			using (AndroidJavaObject jDestCls = jClsCls.CallStatic<AndroidJavaObject>("forName", i_destClass))
			{
					// now dig up the cast func from the class itself
				return jDestCls.Call<AndroidJavaObject>("cast", i_srcObj);
			}
		}

	}
}
