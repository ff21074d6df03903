/*
 * Simpler status display with only a caption, status text and a close button toggle.
 */
using System;
using AgentProvider;

namespace SyraVo
{
    public interface IOperationStatusView
    {
        void SetCaption(String caption);

        void SetStatus(String status);

        void EnableCloseButton(Boolean enable);
    }
}
