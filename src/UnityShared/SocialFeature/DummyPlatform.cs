/*
 * A social platform whose constructor and Initialise do nothing.
 */
namespace UnityShared.SocialFeature
{
    public class DummyPlatform : ISocialPlatform
    {
        public DummyPlatform()
        {
            //empty
        }
         
        public void Initialise()
        {
            //Empty
        }
    }
}
