# Test helper (TestProgram.StartMailSink): an SMTP server (Python 3.11's smtpd) on 127.0.0.1:<port> that saves
# every mail it receives in <folder>: <n>.txt holds the envelope recipients, the decoded From, To
# and Subject, a blank line and the text body; each attachment goes to <n>.<file name>.
# Usage: python3 mailsink.py <port> <folder>
import email, email.policy, os, sys, warnings
warnings.simplefilter("ignore", DeprecationWarning)
import asyncore, smtpd


class MailSink(smtpd.SMTPServer):
    count = 0

    def process_message(self, peer, mailfrom, rcpttos, data, **kwargs):
        MailSink.count += 1
        base = os.path.join(sys.argv[2], str(MailSink.count))
        mail = email.message_from_bytes(data, policy=email.policy.default)
        for part in mail.iter_attachments():
            with open(base + "." + part.get_filename(), "wb") as f:
                f.write(part.get_payload(decode=True))
        body = mail.get_body(("plain",))
        with open(base + ".tmp", "w", encoding="utf-8") as f:
            f.write("Rcpt: %s\nFrom: %s\nTo: %s\nSubject: %s\n\n%s" % (" ".join(rcpttos), mail["From"], mail["To"],
                    mail["Subject"], body.get_content() if body is not None else ""))
        os.rename(base + ".tmp", base + ".txt")


MailSink(("127.0.0.1", int(sys.argv[1])), None, decode_data=False)
print("ready", flush=True)
asyncore.loop()
