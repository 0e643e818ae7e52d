/*
 * Extends the host's page result with one setter per field, so NorvoLix code can fill in the
 * page's records, page number and size, and the total record and page counts, each assigned
 * unchecked.
 */
using System.Collections.Generic;

namespace NorvoLix.Model
{
    public class DataResult : MediaResCommon.Model.DataResult
    {
        /// <summary>
        /// The list is stored by reference, so later changes to it show in the result.
        /// </summary>
        public void SetDataList(List<MediaResCommon.Model.Resource> list)
        {
            this.DataList = list;
        }

        public void SetCurrentPage(int page)
        {
            this.currentPage = page;
        }

        public void SetCurrentPageSize(int size)
        {
            this.currentPageSize = size;
        }

        public void SetTotalCount(int count)
        {
            this.totalCount = count;
        }

        public void SetTotalPage(int pages)
        {
            this.totalPage = pages;
        }
    }
}
