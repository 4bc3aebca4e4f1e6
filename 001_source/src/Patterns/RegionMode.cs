/*
 * Holds two string properties. TestMethod copies TestProperty2 into TestProperty and returns that
 * value as an object; for example, with TestProperty2 "b", both properties end up "b" and "b" is
 * returned.
 */
namespace ValnoLio.Frameworks.Patterns
{
    public class RegionMode
    {
        private string testProperty;
        public string TestProperty
        {
            get { return this.testProperty; }
            set { this.testProperty = value; }
        }

        private string testProperty2;

        public string TestProperty2
        {
            get { return testProperty2; }
            set { testProperty2 = value; }
        }
        public object TestMethod(string param1)
        {
            return TestProperty = TestProperty2;
        }
    }
}
