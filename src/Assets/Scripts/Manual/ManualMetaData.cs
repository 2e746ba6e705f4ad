/*
 * Plain data holder for manual metadata. ToString prints five of the fields, leaving out IsBeta
 * and IsValid, and null strings print as empty.
 */
namespace Assets.Scripts.Manual
{
    public class ManualMetaData
    {
        public bool IsBeta = true;
        public string ManualVersion;
        public string LockCode;
        public string LanguageCode;
        public int Seed;
        public bool IsValid;
        public string Revision;

        public override string ToString()
        {
            return string.Format("LanguageCode: {0}, ManualVersion: {1}, LockCode: {2}, Seed: {3}, Revision: {4}", LanguageCode, ManualVersion, LockCode, Seed, Revision);
        }
    }
}
