using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class TitleJobsTests
    {
        [Fact]
        public void Licence_Y_accepts_and_writes_OK_with_system_details()
        {
            Play.Title();
            File.Delete(Play.Licence);
            UnityEngine.SceneManagement.SceneManager.LoadScene("TitleScene");
            Play.Do("wait 0.1");
            Assert.True(Play.Get<Canvas>("Licence_Canvas").enabled);

            Play.Do("click Licence_Canvas/Y_Btn", "wait 0.1");

            Assert.False(Play.Get<Canvas>("Licence_Canvas").enabled);
            string[] lines = File.ReadAllLines(Play.Licence);
            Assert.Equal("OK", lines[0]);
            Assert.Contains(lines, l => l.StartsWith("Memory:"));
        }
    }
}
