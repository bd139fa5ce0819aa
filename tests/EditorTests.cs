/*
 * Drives the example site's settings and content pages over HTTP, checking what each Save writes
 * to the prevalue and property tables and what the folder tree shows. One Site is shared by the
 * whole class, so its database and folders carry over between tests; each test makes its own
 * folders and clears stored rows where it needs none.
 */
using Xunit;

namespace TH.FolderPicker.Tests
{
    /// <summary>
    /// The settings and content editors and their tree, driven through the example site's pages.
    /// </summary>
    public class EditorTests : IClassFixture<Site>
    {
        private const string Saved = "The folder which was saved is:";
        private readonly Site site;

        public EditorTests(Site site)
        {
            this.site = site;
        }

        [Fact]
        public void SettingsSaveStoresTheSelectedFolderAsTheOnlyPrevalue()
        {
            this.site.MakeFolder("media");
            var page = this.site.Get("Settings.aspx").Select("media");
            Assert.Equal("/media", page.Label("Your actual selected folder is:"));
            // A second Save must replace the row, since Configuration reads a single value.
            Assert.Equal("/media", page.Save().Save().Label(Saved));
            // One row for data type node 1 after two Saves shows the second Save replaced the row
            // rather than adding one.
            Assert.Equal(1L, this.site.Database.ExecuteScalar<long>("select count(*) from cmsDataTypePreValues where datatypenodeid = 1"));
            Assert.Equal("/media", this.site.Get("Settings.aspx").Label(Saved));
        }

        [Fact]
        public void ContentTreeStartsAtTheBaseFolderAndSaveStoresTheSelection()
        {
            this.site.MakeFolder("media/img");
            this.site.Get("Settings.aspx").Select("media").Save();
            var page = this.site.Get("Content.aspx");
            // The content tree's top link is the saved base folder, /media, rather than the site
            // root.
            Assert.Contains(">/media</a>", page.Html);
            page = page.Select("img");
            Assert.Equal("/media/img", page.Label("Your selected folder is:"));
            Assert.Equal("/media/img", page.Save().Label(Saved));
            Assert.Equal("/media/img", this.site.Get("Content.aspx").Label(Saved));
            // The reopened tree selects the saved folder, so Save without a click keeps it.
            Assert.Equal("/media/img", this.site.Get("Content.aspx").Save().Label(Saved));
        }

        [Fact]
        public void ExpandingAFolderLoadsTheLevelBelowItsChildren()
        {
            this.site.MakeFolder("browse/one/two");
            var page = this.site.Get("Settings.aspx");
            Assert.Contains(">one</a>", page.Html);
            Assert.DoesNotContain(">two</a>", page.Html);
            // At first the tree holds browse and its child one but not two; expanding browse makes
            // the server load the level under one.
            Assert.Contains(">two</a>", page.Expand("browse").Html);
        }

        [Fact]
        public void SaveWithNothingSelectedStoresEmptyAndTheContentTreeFallsBackToRoot()
        {
            // Starts with nothing stored, since the tree selects a saved folder.
            this.site.Database.ExecuteNonQuery("delete from cmsDataTypePreValues");
            this.site.Database.ExecuteNonQuery("delete from cmsPropertyData");
            Assert.Equal("", this.site.Get("Settings.aspx").Save().Label(Saved));
            // ExecuteScalar turns DBNull and a missing row into null, so an empty string shows
            // that Save wrote an empty value.
            Assert.Equal("", this.site.Database.ExecuteScalar<object>("select value from cmsDataTypePreValues where datatypenodeid = 1"));
            var page = this.site.Get("Content.aspx");
            // With an empty base folder, the content tree's top node is Root.
            Assert.Contains(">Root</a>", page.Html);
            page.Save();
            Assert.Equal("", this.site.Database.ExecuteScalar<object>("select value from cmsPropertyData where propertyid = 1"));
        }
    }
}
