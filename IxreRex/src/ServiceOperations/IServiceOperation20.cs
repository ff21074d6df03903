/*
 * Operation contract whose Do runs against a VimApi service object.
 */
namespace IxreRex.ServiceOperations
{
	internal interface IServiceOperation20 : IServiceOperation
	{
		void Do(VimApi.VimService service);
	}
}
