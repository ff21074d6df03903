/*
 * Defines a small exception hierarchy for file and directory operations. A single base type
 * carries the message. Four subclasses mark copy, move, delete and not-found failures. Callers can
 * catch the base to handle any of them, or catch one subclass for a single case.
 */
using System;

namespace Cyleno.ESX.IO
{
    public class ESXIOExceptions : Exception
    {
        public ESXIOExceptions(string parMessage)
            : base(parMessage)
        {
        }
    }

    public class ESXFileOrDirectoryCopyExceptions : ESXIOExceptions
    {
        public ESXFileOrDirectoryCopyExceptions(string parMessage)
            : base(parMessage)
        {
        }
    }

    public class ESXFileOrDirectoryMoveExceptions : ESXIOExceptions
    {
        public ESXFileOrDirectoryMoveExceptions(string parMessage)
            : base(parMessage)
        {
        }
    }

    public class ESXFileOrDirectoryDeleteExceptions : ESXIOExceptions
    {
        public ESXFileOrDirectoryDeleteExceptions(string parMessage)
            : base(parMessage)
        {
        }
    }

    public class ESXFileOrDirectoryNotFoundExceptions : ESXIOExceptions
    {
        public ESXFileOrDirectoryNotFoundExceptions(string parMessage)
            : base(parMessage)
        {
        }
    }
}
