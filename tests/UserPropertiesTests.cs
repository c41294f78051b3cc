/*
 * Checks that UserProperties saves a COM port number and loads it back for the same logger family
 * name only.
 */
using System;
using Valmebex.Logger.PrimeProbe2;
using Xunit;

namespace Tests
{
    public class UserPropertiesTests
    {
        [Fact]
        public void ComPortIsSavedAndLoadedPerLoggerFamily()
        {
            // A unique family name keeps values stored by earlier runs from being loaded.
            string strFamily = "Family" + Guid.NewGuid().ToString("N");
            byte bytPort = 0;
            // The constructor writes the loaded port through the ref argument, and gives 1 when
            // nothing has been saved.
            UserProperties properties = new UserProperties(ref bytPort, strFamily);
            Assert.Equal(1, bytPort);

            properties.Comport = 7;
            byte bytSaved = 0;
            // Save returns true and reports the saved port through its ref argument.
            Assert.True(properties.Save(ref bytSaved));
            Assert.Equal(7, bytSaved);

            byte bytLoaded = 0;
            new UserProperties(ref bytLoaded, strFamily);
            Assert.Equal(7, bytLoaded);
            byte bytOther = 0;
            // A different family name finds nothing saved and gets the default of 1.
            new UserProperties(ref bytOther, strFamily + "x");
            Assert.Equal(1, bytOther);
        }
    }
}
