/*
 * Operation contract whose Do runs against a VimApi25 service object.
 */
namespace IxreRex.ServiceOperations
{
	internal interface IServiceOperation25 : IServiceOperation
	{
		void Do(VimApi25.VimService service);
	}
}
