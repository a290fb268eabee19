/*
 * Holds the result of an operation: home, reception and payment settings, a device object,
 * Jinryosil entries, a success flag and an exception.
 */
using System;
using System.Collections.Generic;

namespace CysaLio
{
    public class IResponse
    {
        public System.Collections.Generic.List<TorreLio.Model.HomeSetting> HomeList { get; set; }
        public TorreLio.Model.HomeSetting Home { get; set; }
        public object Device { get; set; }
        public TorreLio.Model.ReceptionSetting Reception { get; set; }
        public TorreLio.Model.PaymentSetting Payment { get; set; }

        /// <summary>
        /// Starts empty, so callers can iterate it without a null check unless it is reassigned to
        /// null.
        /// </summary>
        public List<TorreLio.Model.JinryosilInfo> Jinryosils { get; set; } = new List<TorreLio.Model.JinryosilInfo>();

        //一般的な処理状態を受け渡すインタフェース
        public bool Result { get; set; } // 処理結果

        //Exceptionインスタンスを保持する
        public Exception Error { get; set; }
    }
}
