/*
 * Holds a three-part version number and compares versions part by part, most significant part
 * first.
 */
namespace EvtaLio.Framework
{
    public class VersionCode
    {
        public int First;
        public int Second;
        public int Third;

        public VersionCode()
        {
            First = 0;
            Second = 0;
            Third = 0;
        }

        public override string ToString()
        {
            return First + "." + Second + "." + Third;
        }

        /// <summary>
        /// Each part is compared as an integer, so 1.10.0 is higher than 1.2.3 even though "1.10"
        /// sorts lower as a string. Equal versions return false.
        /// </summary>
        public bool IsHigherThan(VersionCode other)
        {
            if (First != other.First)
            {
                return First > other.First;
            }
            
            if (Second != other.Second)
            {
                return Second > other.Second;
            }
            
            if (Third > other.Third)
            {
                return true;
            }
            
            return false;
        }

        public bool IsEqual(VersionCode other)
        {
            if (First != other.First)
            {
                return false;
            }
            
            if (Second != other.Second)
            {
                return false;
            }

            if (Third != other.Third)
            {
                return false;
            }
            
            return true;
        }
    }
}
