/*
 * A social platform whose constructor and Initialise do nothing.
 */
namespace UnityShared.SocialFeature
{
    public class iOSSocialPlatform : ISocialPlatform
    {
        public iOSSocialPlatform()
        {
            //empty
        }
         
        public void Initialise()
        {
            //Empty
        }
    }
}
