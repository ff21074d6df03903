/*
 * Operation contract whose Do runs against a VimApi25Int service object.
 */
namespace IxreRex.ServiceOperations
{
	internal interface IServiceOperation25Int : IServiceOperation
	{
		void Do(VimApi25Int.VimService service);
	}
}
