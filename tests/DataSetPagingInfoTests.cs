/*
 * Checks DataSetPagingInfo's paging arithmetic on plain values, with no session file: rows per
 * page and page from the constructor, AllRows setting rows per page to 0 and back to 1, truncation
 * only when total rows exceed a page, and AllRowsReturned turning every row into one page.
 */
using Xunit;

namespace ZenvaVel.Analysis.SessionFile.Tests
{
    public class DataSetPagingInfoTests
    {
        [Fact]
        public void PageRequestAndAllRows()
        {
            var info = new DataSetPagingInfo(50, 2);
            Assert.Equal(50u, info.RowsPerPage);
            Assert.Equal(2u, info.Page);
            Assert.False(info.AllRows);
            info.AllRows = true;
            Assert.Equal(0u, info.RowsPerPage);
            info.AllRows = false;
            Assert.Equal(1u, info.RowsPerPage);
        }

        [Fact]
        public void RowsToTruncateOnlyWhenRowsExceedAPage()
        {
            var info = new DataSetPagingInfo(50, 0) { TotalRows = 120 };
            Assert.Equal(50u, info.RowsToTruncateInUI);
            info.RowsPerPage = 200;
            Assert.Equal(0u, info.RowsToTruncateInUI);
        }

        [Fact]
        public void AllRowsReturnedIsOnePage()
        {
            var info = new DataSetPagingInfo();
            info.AllRowsReturned(120);
            Assert.Equal(120u, info.TotalRows);
            Assert.Equal(1u, info.TotalPages);
            Assert.Equal(0u, info.StartRow);
            // 120 rows counted from zero end at row 119.
            Assert.Equal(119u, info.EndRow);
        }
    }
}
