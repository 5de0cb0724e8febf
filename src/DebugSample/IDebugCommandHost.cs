namespace DebugSample
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// IDebugCommandExecuteのデリゲート
    /// </summary>
    /// <param name="host">IDebugCommandHost・インスタンス</param>
    /// <param name="command">コマンドの名前</param>
    /// <param name="arguments">コマンドに渡された引数のリスト</param>
    public delegate void DebugCommandExecute(IDebugCommandHost host, string command, IList<string> arguments);

    /// <summary>
    /// デバッグ・コマンド・メッセージのタイプを表す列挙型
    /// </summary>
    public enum DebugCommandMessage
    {
        /// <summary>
        /// 通常のメッセージ
        /// </summary>
        Standard = 1,
        /// <summary>
        /// エラー・メッセージ
        /// </summary>
        Error = 2,
        /// <summary>
        /// 警告メッセージ
        /// </summary>
        Warning = 3
    }

    /// <summary>
    /// コマンドを実行するインターフェイス
    /// </summary>
    public interface IDebugCommandExecutioner
    {
        /// <summary>
        /// コマンドを実行する
        /// </summary>
        /// <param name="command">実行するコマンド</param>
        /// <remarks>
        /// 現時点ではデバッグ出力での如何なる例外もスローしてはなりません。
        /// </remarks>
        void ExecuteCommand(string command);
    }

    /// <summary>
    /// コマンド・コンソールのホストのインターフェース
    /// </summary>
    public interface IDebugCommandHost : IDebugEchoListner, IDebugCommandExecutioner
    {
        /// <summary>
        /// コマンドを登録する
        /// </summary>
        /// <param name="command">コマンド名</param>
        /// <param name="description">コマンドが何を行うか、どのように使用されるべきかの説明</param>
        /// <param name="callback">コマンドが実行されたときに呼び出されるデリゲート</param>
        void RegisterCommand(string command, string description, DebugCommandExecute callback);

        /// <summary>
        /// 登録されているコマンドを解除する
        /// </summary>
        /// <param name="command">コマンドの名前</param>
        void UnregisterCommand(string command);

        /// <summary>
        /// エコーを出力する
        /// </summary>
        /// <remarks>
        /// このメソッドはDebugCommandMessage.Standardメッセージを出力する
        /// IDebugCommandHost.Echo(DebugCommandMessage.Standard, text)
        /// のショートカット版です。
        /// </remarks>
        /// <param name="text">出力するテキスト</param>
        void Echo(string text);

        /// <summary>
        /// 警告のエコーを出力する
        /// </summary>
        void EchoWarning(string text);

        /// <summary>
        /// エラーのエコーを出力する
        /// </summary>
        void EchoError(string text);

        /// <summary>
        /// 実行者の登録
        /// </summary>
        /// <param name="listner">登録する実行者</param>
        void RegisterEchoListner(IDebugEchoListner listner);

        /// <summary>
        /// 実行者の登録解除
        /// </summary>
        /// <param name="listner">登録を解除する実行者</param>
        void UnregisterEchoListner(IDebugEchoListner listner);

        /// <summary>
        /// 入力処理を行っている実行者の変更
        /// </summary>
        /// <param name="executioner">入力を行う実行者</param>
        void PushExecutioner(IDebugCommandExecutioner executioner);

        /// <summary>
        /// 入力処理を行っている実行者を戻す
        /// </summary>
        void PopExecutioner();
    }

    /// <summary>
    /// Echo受け取りのインターフェース
    /// </summary>
    public interface IDebugEchoListner
    {
        /// <summary>
        /// Message受け取りの処理
        /// </summary>
        /// <param name="messageType">警告のレベル</param>
        /// <param name="text">メッセージ</param>
        void Echo(DebugCommandMessage messageType, string text);
    }

    /// <summary>
    /// 描画位置を表す列挙型
    /// </summary>
    [Flags]
    public enum Alignment
    {
        /// <summary>
        /// 描画位置なし
        /// </summary>
        None = 0,
        /// <summary>
        /// 左寄せ
        /// </summary>
        Left = 0x1,
        /// <summary>
        /// 右寄せ
        /// </summary>
        Right = 0x2,
        /// <summary>
        /// 水平中央
        /// </summary>
        HorizontalCenter = 0x4,
        /// <summary>
        /// 上寄せ
        /// </summary>
        Top = 0x8,
        /// <summary>
        /// 下寄せ
        /// </summary>
        Bottom = 0x10,
        /// <summary>
        /// 垂直中央
        /// </summary>
        VerticalCenter = 0x20,
        /// <summary>
        /// 左上端
        /// </summary>
        TopLeft = 0x9,
        /// <summary>
        /// 右上端
        /// </summary>
        TopRight = 0xA,
        /// <summary>
        /// 上中央
        /// </summary>
        TopCenter = 0xC,
        /// <summary>
        /// 左下端
        /// </summary>
        BottomLeft = 0x11,
        /// <summary>
        /// 右下端
        /// </summary>
        BottomRight = 0x12,
        /// <summary>
        /// 下中央
        /// </summary>
        BottomCenter = 0x14,
        /// <summary>
        /// 左中央
        /// </summary>
        CenterLeft = 0x21,
        /// <summary>
        /// 右中央
        /// </summary>
        CenterRight = 0x22,
        /// <summary>
        /// 中央
        /// </summary>
        Center = 0x24
    }

    /// <summary>
    /// 数値の文字列化する際に使用する追加オプションを表す列挙型
    /// </summary>
    [Flags]
    public enum AppendNumberOptions
    {
        /// <summary>
        /// なし
        /// </summary>
        None = 0,
        /// <summary>
        /// 正の符号を必ずつける
        /// </summary>
        PositiveSign = 1,
        /// <summary>
        /// 3桁区切りで出力する
        /// </summary>
        NumberGroup = 2
    }
}
