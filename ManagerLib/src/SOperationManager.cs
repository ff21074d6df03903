/*
 * Builds file-manager operations for view items. Copy and move choose a transfer strategy for a
 * CTransferOperation from the kinds of the source and the target. Rename and delete choose an
 * implementation from the kind of the single item. Copy and move look only at the first source
 * item, so a mixed selection is treated as that item's kind. The pair checks for SSH and SOAP
 * require the same connection on both sides, and any unmatched pair falls back to an agent
 * transfer whose options are built for each side.
 */
using System;
using System.Collections.Generic;
using AgentProvider;
using IxreRex;
using CommonTools;
using ESXFileSystemControls;
using ElviVia;

namespace SyraVo
{
	public class SOperationManager
	{
		public static IOperation GetCopyOperation(List<IFileSystemItem> sourceItems, IFolderItem targetContainer)
		{
			// sourceItems[0] throws ArgumentOutOfRangeException on an empty list.
			switch (GetOperationBasis(sourceItems[0], targetContainer))
			{
				case EOperationBasis.Soap:
					return new CTransferOperation(sourceItems, targetContainer, new CSoapTransferItemOperation(), false);
				case EOperationBasis.Ssh:
					return new CTransferOperation(sourceItems, targetContainer, new CAgentTransferItemOperation(GetAgentOptions(sourceItems[0]), GetAgentOptions(targetContainer)), false);
				case EOperationBasis.Agent:
					return new CTransferOperation(sourceItems, targetContainer, new CAgentTransferItemOperation(GetAgentOptions(sourceItems[0]), GetAgentOptions(targetContainer)), false);
				case EOperationBasis.Local:
					return new CTransferOperation(sourceItems, targetContainer, new CLocalTransferItemOperation(), false);
				default:
					throw new NotImplementedException();
			}
		}

		public static IOperation GetMoveOperation(List<IFileSystemItem> sourceItems, IFolderItem targetContainer)
		{
			switch (GetOperationBasis(sourceItems[0], targetContainer))
			{
				case EOperationBasis.Soap:
					// Differs from GetCopyOperation only in passing true as the last argument.
					return new CTransferOperation(sourceItems, targetContainer, new CSoapTransferItemOperation(), true);
				case EOperationBasis.Ssh:
					return new CTransferOperation(sourceItems, targetContainer, new CAgentTransferItemOperation(GetAgentOptions(sourceItems[0]), GetAgentOptions(targetContainer)), true);
				case EOperationBasis.Agent:
					return new CTransferOperation(sourceItems, targetContainer, new CAgentTransferItemOperation(GetAgentOptions(sourceItems[0]), GetAgentOptions(targetContainer)), true);
				case EOperationBasis.Local:
					return new CTransferOperation(sourceItems, targetContainer, new CLocalTransferItemOperation(), true);
				default:
					throw new NotImplementedException();
			}
		}

		public static IOperation GetRenameOperation(IFileSystemItem item, string newName)
		{
			// Each cast repeats the type test that GetOperationBasis used to pick the case, so it
			// cannot fail here.
			switch(GetOperationBasis(item))
			{
				case EOperationBasis.Local:
					return new CLocalRenameOperation(((ILocalFileSystemViewItem)item).FsItem, newName);
				case EOperationBasis.Soap:
					return new CSoapRenameOperation(((ISoapFileSystemViewItem)item).FsItem, newName);
				case EOperationBasis.Ssh:
					return new CSshRenameOperation(((ISshFileSystemViewItem)item).FsItem, newName);
				default:
					throw new NotImplementedException();
			}
		}

		public static IOperation GetDeleteOperation(IFileSystemItem item)
		{
			switch (GetOperationBasis(item))
			{
				case EOperationBasis.Local:
					return new CLocalDeleteOperation(((ILocalFileSystemViewItem)item).FsItem);
				case EOperationBasis.Soap:
					return new CSoapDeleteOperation(((ISoapFileSystemViewItem)item).FsItem);
				case EOperationBasis.Ssh:
					return new CSshDeleteOperation(((ISshFileSystemViewItem)item).FsItem);
				default:
					throw new NotImplementedException();
			}
		}

		private enum EOperationBasis
		{
			Ssh,
			Soap,
			Local,
			Agent
		}

		/// <summary>
		/// The order matters: an SSH pair on one connection is tested first, then a SOAP pair on
		/// one connection, then two local items. For example, a SOAP source copied to a local
		/// folder matches none of these and goes to Agent, and so does SSH between two different
		/// connections.
		/// </summary>
		static EOperationBasis GetOperationBasis(IFileSystemItem sourceItem, IFolderItem targetContainer)
		{
			if (TestSshOperation(sourceItem, targetContainer))
				return EOperationBasis.Agent; //returning only agent for ssh <-> ssh transfers

			if (TestSoapOperation(sourceItem, targetContainer))
				return EOperationBasis.Soap;

			if (TestLocalOperation(sourceItem, targetContainer))
				return EOperationBasis.Local;

			return EOperationBasis.Agent; //nfc -> soap must be made via agent
		}

		static EOperationBasis GetOperationBasis(IFileSystemItem item)
		{
			// Unlike the pair version, this picks SSH by type alone, with no connection check.
			if (TestSshOperation(item))
				return EOperationBasis.Ssh;

			if (TestSoapOperation(item))
				return EOperationBasis.Soap;

			if (TestLocalOperation(item))
				return EOperationBasis.Local;

			throw new NotImplementedException();
		}

		static bool TestSshOperation(IFileSystemItem sourceItem, IFolderItem targetContainer)
		{
			return sourceItem is ISshFileSystemViewItem &&
				targetContainer is ISshFileSystemViewItem &&
				((ISshFileSystemViewItem)sourceItem).FsItem.GetParentConnection() == ((ISshFileSystemViewItem)targetContainer).FsItem.GetParentConnection();
		}

		static bool TestSshOperation(IFileSystemItem item)
		{
			return item is ISshFileSystemViewItem;
		}

		static bool TestSoapOperation(IFileSystemItem sourceItem, IFolderItem targetContainer)
		{
			return sourceItem is ISoapFileSystemViewItem &&
				targetContainer is ISoapFileSystemViewItem &&
				((ISoapFileSystemViewItem)sourceItem).FsItem.Datastore.Connection == ((ISoapFileSystemViewItem)targetContainer).FsItem.Datastore.Connection;
		}

		static bool TestSoapOperation(IFileSystemItem item)
		{
			// A SOAP item counts only if its datastore connection reports ExistFileOperations;
			// otherwise the one-item GetOperationBasis throws NotImplementedException.
			return (item is ISoapFileSystemViewItem) 
				&& (((ISoapFileSystemViewItem)item).FsItem.Datastore.Connection.ExistFileOperations());
		}

		static bool TestLocalOperation(IFileSystemItem sourceItem, IFolderItem targetContainer)
		{
			return sourceItem is ILocalFileSystemViewItem &&
				targetContainer is ILocalFileSystemViewItem;
		}

		static bool TestLocalOperation(IFileSystemItem item)
		{
			return item is ILocalFileSystemViewItem;
		}

		/// <summary>
		/// Each side gets options for its own kind, so an agent transfer can pair, for example, a
		/// SOAP datastore source with a local target. An item of any other kind throws.
		/// </summary>
		static IAgentOptions GetAgentOptions(IFileSystemItem item)
		{
			if (item is ISoapFileSystemViewItem)
				return new CNfcAgentOptions(((ISoapFileSystemViewItem)item).FsItem.Datastore.Connection, item.GetTransferOptions(), "CylenoAgent");

			if (item is ISshFileSystemViewItem)
				return new CSshAgentOptions(((ISshFileSystemViewItem)item).FsItem.GetParentConnection(), item.GetTransferOptions(), "CylenoAgent");
		
			if (item is ILocalFileSystemViewItem)
				return new CLocalAgentOptions(item.GetTransferOptions(), "CylenoAgent");

			throw new NotImplementedException();
		}
	}
}
