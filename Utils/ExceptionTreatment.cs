/*
 * Turns an exception into a single message string for the error wrappers used elsewhere in Utils.
 */
using System;

namespace Utils
{
	public class ExceptionTreatment
	{
        //Método que é chamado a todo momento para formatar a Exceção em Mensagem de Erro
        public static string GetExceptionDetails(Exception e)
        {
            try
            {
                string ExceptionDetails = "";

                // The inner exception's message is preferred, with the next inner message appended
                // after " - " when present. Deeper levels are dropped, and the outer message is
                // used only when there is no inner exception.
                if (e.InnerException != null)
                {
                    ExceptionDetails = e.InnerException.Message;
                    if (e.InnerException.InnerException != null)
                        ExceptionDetails += " - " + e.InnerException.InnerException.Message;
                    return ExceptionDetails;
                }
                else
                {
                    return e.Message;
                }
            }
            catch(Exception Exceptione)
            {
                throw new Exception(Exceptione.Message);
            }
        }
	}
}
