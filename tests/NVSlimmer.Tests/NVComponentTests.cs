/*
 * Checks how NVComponent turns a folder name into a description, type, category, importance and
 * dependencies, for known names and for an unrecognised one.
 */
using NVSlimmer;
using Xunit;

namespace NVSlimmer.Tests
{
    public class NVComponentTests
    {
        [Fact]
        public void KnownNamesGiveTheirDescriptionTypeAndCategory()
        {
            NVComponent audio = new NVComponent("HDAudio");
            Assert.Equal("HD Audio", audio.Description);
            Assert.Equal(NVComponent.ComponentType.HDAudio, audio.Type);
            Assert.Equal(NVComponent.Categories.Core, audio.Category);
            Assert.Equal(NVComponent.Importances.Normal, audio.Importance);

            Assert.Equal("Core display driver (required)", new NVComponent("Display.Driver").Description);
            // The lowercase name still matches, which shows that the name lookup ignores case.
            NVComponent installCore = new NVComponent("nvi2");
            Assert.Equal("Install Core (required)", installCore.Description);
            Assert.Equal(NVComponent.Importances.Mandatory, installCore.Importance);

            // The folder name NvCamera maps to the ANSEL type in the Misc category.
            NVComponent camera = new NVComponent("NvCamera");
            Assert.Equal("ANSEL", camera.Description);
            Assert.Equal(NVComponent.ComponentType.ANSEL, camera.Type);
            Assert.Equal(NVComponent.Categories.Misc, camera.Category);

            // Each of these dependents lists exactly one dependency, while GFExperience itself
            // lists none.
            Assert.Equal(NVComponent.ComponentType.GFExperience, Assert.Single(new NVComponent("GFExperience.NvStreamSrv").Dependencies));
            Assert.Equal(NVComponent.ComponentType.NV3DVision, Assert.Single(new NVComponent("NV3DVisionUSB.Driver").Dependencies));
            Assert.Empty(new NVComponent("GFExperience").Dependencies);
        }

        [Fact]
        public void UnknownNameKeepsItselfAndLandsInUnknown()
        {
            // An unrecognised name is used as its own description and gets Unknown for both type
            // and category.
            NVComponent unknown = new NVComponent("FancyExtras");
            Assert.Equal("FancyExtras", unknown.Description);
            Assert.Equal(NVComponent.ComponentType.Unknown, unknown.Type);
            Assert.Equal(NVComponent.Categories.Unknown, unknown.Category);
        }
    }
}
