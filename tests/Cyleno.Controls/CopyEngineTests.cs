using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cyleno.ESX.IO;
using ElviVia;
using Xunit;

namespace Cyleno.Tests
{
    /// <summary>
    /// FileCopyManager's rules on local folders (both sides local agents): replace answers, the
    /// "Copy of" name for a copy onto itself, and cancel.
    /// </summary>
    public class CopyEngineTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "copyengine-" + Guid.NewGuid().ToString("N"));
        private readonly string _src, _dst;

        public CopyEngineTests()
        {
            _src = Directory.CreateDirectory(Path.Combine(_dir, "src")).FullName;
            _dst = Directory.CreateDirectory(Path.Combine(_dir, "dst")).FullName;
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private IFileSystemInfo[] Files(params string[] names)
        {
            foreach (string n in names)
                File.WriteAllText(Path.Combine(_src, n), "new " + n);
            return names.Select(n => (IFileSystemInfo)new WinFile(new FileInfo(Path.Combine(_src, n)))).ToArray();
        }

        private string Dst(string name)
        {
            return File.ReadAllText(Path.Combine(_dst, name));
        }

        /// <summary>
        /// Copies a, b, c onto a target that already has all three; answers the prompts in turn
        /// and returns how many prompts there were.
        /// </summary>
        private int CopyWithAnswers(params EConfirmFileReplace[] answers)
        {
            IFileSystemInfo[] src = Files("a", "b", "c");
            foreach (string n in new[] { "a", "b", "c" })
                File.WriteAllText(Path.Combine(_dst, n), "old " + n);
            int asked = 0;
            using (FileCopyManager man = new FileCopyManager(src, new WinDirectory(_dst)))
            {
                Assert.Equal(TypeCopyOperation.WinToWin, man.TypeCopyOperation);
                man.OnConfirmFileReplace += (s, e) =>
                {
                    Assert.Equal(e.CopyFile.Name, e.TargetFile.Name);
                    e.Replace = answers[asked++];
                };
                man.StartCopy();
            }
            return asked;
        }

        [Fact]
        public void ReplaceAnswers()
        {
            // No skips that file and asks again; Unknown (the dialog's Yes) replaces that one only
            Assert.Equal(3, CopyWithAnswers(EConfirmFileReplace.No, EConfirmFileReplace.Unknown, EConfirmFileReplace.No));
            Assert.Equal(new[] { "old a", "new b", "old c" }, new[] { Dst("a"), Dst("b"), Dst("c") });
        }

        [Fact]
        public void YesToAllAsksOnce()
        {
            Assert.Equal(1, CopyWithAnswers(EConfirmFileReplace.YesToAll));
            Assert.Equal(new[] { "new a", "new b", "new c" }, new[] { Dst("a"), Dst("b"), Dst("c") });
        }

        [Fact]
        public void CancelAnswerStopsTheCopy()
        {
            Assert.Equal(2, CopyWithAnswers(EConfirmFileReplace.Unknown, EConfirmFileReplace.Cancel));
            Assert.Equal(new[] { "new a", "old b", "old c" }, new[] { Dst("a"), Dst("b"), Dst("c") });
        }

        [Fact]
        public void CopyOntoItselfMakesCopyOf()
        {
            IFileSystemInfo[] src = Files("x.txt");
            File.WriteAllText(Path.Combine(_src, "Copy of x.txt"), "taken");
            var names = new List<string>();
            using (FileCopyManager man = new FileCopyManager(src, new WinDirectory(_src)))
            {
                man.OnConfirmFileReplace += (s, e) => Assert.True(false, "no prompt for a copy onto itself");
                man.OnCopyProcess += (s, e) => names.Add(e.NewFileName);
                man.StartCopy();
            }
            Assert.Equal("Copy (1) of x.txt", names.Distinct().Single());
            Assert.Equal("new x.txt", File.ReadAllText(Path.Combine(_src, "Copy (1) of x.txt")));
            Assert.Equal("taken", File.ReadAllText(Path.Combine(_src, "Copy of x.txt")));
        }

        [Fact]
        public void CancelFromProgressStopsTheRest()
        {
            IFileSystemInfo[] src = Files("a", "b");
            Directory.CreateDirectory(Path.Combine(_src, "sub"));
            File.WriteAllText(Path.Combine(_src, "sub", "c"), "c");
            src = src.Concat(new IFileSystemInfo[] { new WinDirectory(Path.Combine(_src, "sub")) }).ToArray();
            using (FileCopyManager man = new FileCopyManager(src, new WinDirectory(_dst)))
            {
                // a cancel during the first file stops the transfer and the rest: b and the folder
                man.OnCopyProcess += (s, e) => e.Cancel = e.Progress > 0;
                Assert.Throws<CommonTools.TerminatedByUserException>(() => man.StartCopy());
                Assert.True(man.Cancel);
            }
            Assert.Equal(new[] { "a" }, Directory.GetFileSystemEntries(_dst).Select(Path.GetFileName).ToArray());
        }
    }
}
