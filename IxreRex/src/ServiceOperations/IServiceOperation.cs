namespace IxreRex.ServiceOperations
{
	/// <summary>
	/// Common base of the operations a service session runs; the dialect interfaces derive from it.
	/// </summary>
	internal interface IServiceOperation
	{
	}
}
