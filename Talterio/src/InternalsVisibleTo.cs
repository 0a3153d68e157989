// テストからTalterioの内部クラスを使えるようにする
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Security.Tests")]
