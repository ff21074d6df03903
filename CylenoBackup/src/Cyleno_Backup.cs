// The project's default namespace, named by BackupService.cs; nothing in it is used.
namespace Cyleno_Backup
{
}
