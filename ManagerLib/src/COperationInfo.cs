/*
 * Immutable pair of an operation name and its description, set once by the constructor.
 */
namespace SyraVo
{
    public class COperationInfo
    {
        public readonly string Name;
        public readonly string Descripotion;

		public COperationInfo(string name, string description)
        {
            Name = name;
            Descripotion = description;
        }
    }
}
