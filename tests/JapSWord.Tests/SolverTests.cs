/*
 * Row 0's clue 3 of 5 forces (2, 0) black, so a preset white there gives one error message, no
 * changes and no fill of row 2.
 */
using Xunit;

namespace JapSWord.Tests
{
	public class SolverTests
	{
		[Fact]
		public void FirstStep_WhiteWhereBlackIsForced_ReportsAndStops()
		{
			using (Game game = new Game())
			{
				game.LoadPuzzle();
				game.Field[2, 0] = 1;
				game.Menu("mnuFirstStep");
				Assert.Equal(new[] { "Ошибка в заполнении 1-й строки. Лишний пробел! " }, game.Messages);
				Assert.Equal("Изменений: 0", game.Status);
				Assert.Equal(0, game.Field[0, 2]);
			}
		}
	}
}
