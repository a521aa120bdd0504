/*
 * Carries a request's page size and page index, plus result fields that callers fill in after a
 * fetch: total rows, total pages, and start and end row. A rows-per-page of zero means every row
 * is returned.
 */
namespace ZenvaVel.Analysis.SessionFile
{
    public class DataSetPagingInfo
    {
        uint rows_per_page;
        uint page;

        uint total_rows;
        uint total_pages;
        uint start_row;
        uint end_row;

        public DataSetPagingInfo(uint rpp, uint pg)
        {
            rows_per_page = rpp;
            page = pg;
            total_rows = 0;
            total_pages = 0;
            start_row = 0;
            end_row = 0;
        }

        public DataSetPagingInfo()
        {
            rows_per_page = 0;
            page = 0;
            total_rows = 0;
            total_pages = 0;
            start_row = 0;
            end_row = 0;
        }

        public bool AllRows
        {
            get { return (rows_per_page == 0); }
            // Setting this to false stores 1, so any earlier page size is lost and RowsPerPage
            // must be set afterwards to get a real size.
            set { if (value) { rows_per_page = 0; } else { rows_per_page = 1; /* anything greater than 0 will do */ } }
        }

        public uint RowsPerPage { get { return rows_per_page; } set { rows_per_page = value; } }
        public uint Page { get { return page; } set { page = value; } }
        public uint TotalRows { get { return total_rows; } set { total_rows = value; } }
        public uint TotalPages { get { return total_pages; } set { total_pages = value; } }
        public uint StartRow { get { return start_row; } set { start_row = value; } }
        public uint EndRow { get { return end_row; } set { end_row = value; } }

        public uint RowsToTruncateInUI
        {
            // Returns the page size only when more rows exist than fit on one page. For example,
            // 50 per page with 120 total gives 50, with 30 total it gives 0, and AllRows gives 0.
            get { return (rows_per_page < total_rows)?rows_per_page:0; }
        }

        public void AllRowsReturned(uint size)
        {
            total_rows = size;
            total_pages = 1;
            start_row = 0;
            // end_row is the last zero-based index, so a size of 10 gives 9. A size of 0 makes the
            // unsigned subtraction wrap to uint.MaxValue.
            end_row = size - 1;
        }
    }

}
