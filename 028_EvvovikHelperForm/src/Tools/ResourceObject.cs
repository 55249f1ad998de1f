namespace Evvovik.Helper.Tools
{
	/// <summary>A value shown under a name, e.g. as a combo box item.</summary>
	public class ResourceObject<T>
	{
		private readonly string _name;

		public ResourceObject(T value, string name)
		{
			Value = value;
			_name = name;
		}

		public T Value { get; }

		public override string ToString() => _name;
	}
}
