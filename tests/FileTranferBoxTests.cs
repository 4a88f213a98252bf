using System.Drawing;
using System.Windows.Forms;
using CALVADOR.FileTranferBox;
using Xunit;

namespace CALVADOR.FileTranferBox.Tests {
    public class FileTranferBoxTests {
        [Fact]
        public void AddItemLaysOutItemsWithTheirIconsAndShowsTheScrollBarOnOverflow() {
            using (Form form = new Form()) {
                FileTranferBox box = new FileTranferBox();
                form.Controls.Add(box);
                form.Show();
                Control scrollBar = box.Controls[0];

                box.AddItem("movie.mp4", 4096, TransferType.SendFile);
                Assert.False(scrollBar.Visible);
                box.AddItem("notes.txt", 2048, TransferType.ReceiveFile);
                box.AddItem("archive.mp4", 1024, TransferType.ReceiveFile);

                Assert.Equal(3, box.Count);
                Assert.True(scrollBar.Visible);
                Assert.Equal("发送文件", box[0].Caption);
                Assert.Equal(TransferType.SendFile, box[0].TransferType);
                Assert.Equal("接受文件", box[1].Caption);
                Assert.Equal(TransferType.ReceiveFile, box[1].TransferType);
                Assert.Equal(new[] { 4, 108, 212 }, new[] { box[0].Top, box[1].Top, box[2].Top });
                for (int i = 0; i < box.Count; i++)
                    Assert.NotNull(box[i].ExtImage);
            }
        }

        [Fact]
        public void ExtractGivesTheLargeIconUnlessTheSmallOneIsAsked() {
            Assert.Equal(32, IconExtractor.Extract(".txt").Width);
            Assert.Equal(16, IconExtractor.Extract(".txt", IconSize.Small).Width);
        }

        [Fact]
        public void FormatPicksTheUnitBySize() {
            Assert.Equal("512 b", Format.ToString(512));
            Assert.Equal("1.5 KB", Format.ToString(1536));
            Assert.Equal("1 MB", Format.ToString(1048576));
            Assert.Equal("1.5 GB", Format.ToString(1610612736));
        }
    }
}
